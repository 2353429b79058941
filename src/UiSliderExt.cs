/*
 * Ties a UI Slider to the music or sound level: on enable it loads the saved level, each frame it
 * copies the slider value into exSlider.progres and sends changes to SoundManager, and OnSliderUp
 * asks SoundManager to save.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSliderExt : MonoBehaviour {

		[SerializeField] private exSlider Slider;
		[SerializeField] private Slider SliderComp;



		/// <summary>
		/// Last level sent; starting at -1 makes the first Update send the current level unless the
		/// slider sits at -1.
		/// </summary>
		float slidSceal=-1; 
		void Start () {
			
			if(!SliderComp) SliderComp=GetComponent<Slider>();


		}

		void Awake () {
		
		}
		void OnEnable () {
			// OnEnable runs before Start, so this lookup is the one used on the first enable.
			if(!SliderComp) SliderComp=GetComponent<Slider>();

			if(Slider.SlideType ==UiSliderExt.type.Music){
			// GetFloat returns 0 for a missing key, so with no saved level the slider starts at 0.
			SliderComp.value=PlayerPrefs.GetFloat("MusicLevel");
			}
			if(Slider.SlideType ==UiSliderExt.type.Sound){
			SliderComp.value=PlayerPrefs.GetFloat("SoundLevel");
			}
			Slider.progres=SliderComp.value;
		}

		void Update () {
			Slider.progres=SliderComp.value;

			

			// If SoundManager is absent, slidSceal is not updated, so the pending value is sent
			// once it appears.
			if(Slider.progres!=slidSceal && SoundManager.Instanc){

				if(Slider.SlideType ==UiSliderExt.type.Music){
					SoundManager.Instanc.SetMusicLevel(Slider.progres);
				}
				if(Slider.SlideType ==UiSliderExt.type.Sound){
					SoundManager.Instanc.SetSoundLevel(Slider.progres);
				}

			slidSceal=Slider.progres;
			}

		}

	/// <summary>
	/// Saving is left to SoundManager.SaveLevel; Update only applies live levels.
	/// </summary>
	public void OnSliderUp(){
		SoundManager.Instanc.SaveLevel ();
	}



		[System.Serializable]

		public class exSlider{

			public type SlideType; 
			public float progres;


			public   exSlider(UiSliderExt.type SlideType,float progres){
				this.SlideType=SlideType;
				this.progres=progres;
			}
			public exSlider(){}

		}
		public enum type{
			Null,
			Music,
			Sound
		}
}
