using UnityEngine;

public class PlayerCarControl : MonoBehaviour {

	public static PlayerCarControl _Inst;

	TraficCarControl CarControl;

	float axeleration = 0f;
	int inputAxeler = 0;
	bool uiAxelerate = false;
	bool uiBrake = false;

	int steerDir = 0;
	float steerTime = 0f;

	float turboIndex = 0f;
	float boostTime = 0f;

	[Header("-- Kontroles parametri --")]
	[SerializeField] float laneSteerTime = 0.05f; //--- viena pogas spiediena stūrēšanas laiks (viens celiņš)
	[SerializeField] float boostLength = 3f;

	void Awake () {
		_Inst = this;
		CarControl = GetComponent<TraficCarControl> ();
	}

	public TraficCarControl getPlayerControler()
	{
		return CarControl;
	}

	//---- UiActionButtonEx izsauc katrā kadrā kamēr poga nospiesta
	public void SetAcceleration()
	{
		uiAxelerate = true;
	}

	public void SetBraking()
	{
		uiBrake = true;
	}

	//---- 1 pa kreisi, -1 pa labi
	public void InputDirection(int dir)
	{
		steerDir = dir;
		steerTime = laneSteerTime;
	}

	void Update () {
		if (!UserManager.GameEnabled) {
			uiAxelerate = false;
			uiBrake = false;
			return;
		}

		inputAxeler = 0;
		if (Input.GetKey (KeyCode.UpArrow) || UiCarControlButtons.UiCarAxelerate || uiAxelerate)
			inputAxeler = 1;
		if (Input.GetKey (KeyCode.DownArrow) || UiCarControlButtons.UiCarBrake || uiBrake)
			inputAxeler = -1;
		uiAxelerate = false;
		uiBrake = false;

		if (UiCarControlButtons.UiCarBoost) {
			UiCarControlButtons.UiCarBoost = false;
			ActivateBoostOn ();
		}

		if (inputAxeler > 0)
			axeleration += Time.deltaTime * CarControl.GetCarStats ().axelStrength;
		if (inputAxeler < 0)
			axeleration -= Time.deltaTime * CarControl.GetCarStats ().brackStrength;
		axeleration = Mathf.Clamp01 (axeleration);

		float boost = 0f;
		if (isBoostActive ()) {
			boostTime -= Time.deltaTime;
			boost = CarControl.GetCarStats ().boostStrength;
		}
		gameObject.SendMessage ("UpdateAxeleration", axeleration + boost, SendMessageOptions.DontRequireReceiver);

		//---- stūrēšana: pa kreisi uz -x, pa labi uz +x
		float lineFlow = 0f;
		if (Input.GetKey (KeyCode.LeftArrow))
			lineFlow = -1f;
		if (Input.GetKey (KeyCode.RightArrow))
			lineFlow = 1f;
		if (steerTime > 0f) {
			steerTime -= Time.deltaTime;
			lineFlow = -steerDir;
		}
		if (lineFlow != 0f)
			gameObject.SendMessage ("UpdateUserLine", lineFlow, SendMessageOptions.DontRequireReceiver);

		//---- turbo, kad auto brauc pārāk augstos apgriezienos
		if (turboIndex >= 1f) {
			turboIndex = 0f;
		} else if (CarControl.GetRpmIndex () > 0.7f && UserInput ()) {
			turboIndex = Mathf.Clamp01 (turboIndex + Time.deltaTime * CarControl.GetCarStats ().turboStrength);
		}
	}

	public void ActivateBoostOn()
	{
		if (UserManager.Instanc.GetBoost () > 0 && !isBoostActive ()) {
			UserManager.Instanc.RemuveBoost (1);
			boostTime = boostLength;
		}
	}

	public bool isBoostActive()
	{
		return boostTime > 0f;
	}

	public float GetBoostIndex()
	{
		return Mathf.Clamp01 (boostTime / boostLength);
	}

	public float GetTurboIndex()
	{
		return turboIndex;
	}

	public float GetAxeleration()
	{
		return axeleration;
	}

	public int GetInputAxeler()
	{
		return inputAxeler;
	}

	public bool UserInput()
	{
		return inputAxeler > 0;
	}
}
