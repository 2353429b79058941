using UnityEngine;

public class CountingFuel : MonoBehaviour {
    public static CountingFuel Instanc;
    [SerializeField]private float FuelAmount;
    [SerializeField]private float MaxFuel = 100;

    // Use this for initialization
    void Start () {
        Instanc = GetComponent<CountingFuel>();
    }

    void OnEnable() {
        FuelAmount = MaxFuel;
    }

    void OnDisable() { //---- citkārt skripts izslēdzās, un simulēja benzīna papildināšanu, tāļāk nekā vajadzētu aiziedams.
    }

    public void _AddFuel(float amount) {//-- papildina benzīnu
        if (FuelAmount < MaxFuel) {
            FuelAmount += amount;
        }

        if(FuelAmount >= MaxFuel) {
            FuelAmount = MaxFuel;
        }
    }

    public void _RemuveFuel(float amount) {//-- ņem ārā benzīnu
        if (FuelAmount > 0) {
            FuelAmount -= amount;
        }

        if(FuelAmount <= 0) {
            FuelAmount = 0;
        }
    }

    public float _FuelTotal() {//------ pilnā benzīna daudzums
        return FuelAmount;
    }

    public float _FuelMax() { //------ pilnas tvertnes daudzums
        return MaxFuel;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
