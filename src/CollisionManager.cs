/*
 * Detects collisions for one car, works out which side was struck, and applies damage, animation
 * and hit effects. FixedUpdate casts short rays from four corner sensors and from the car's centre
 * to keep flags for which sides have another car nearby. OnCollisionEnter reads those flags when
 * contact happens, so a side only counts as hit if a ray saw something there. Damage scales with
 * the speed-index gap between the two cars and is sent through SendMessage. Player cars also get
 * sparks, smoke and a brief white flash, which Update times out and reverts.
 */
using System;
using UnityEngine;
using InGame;

public class CollisionManager : MonoBehaviour
{
    /// <summary>
    /// Corner points for the sideways rays in FixedUpdate; all four must be assigned for the
    /// sensors to run.
    /// </summary>
    [System.Serializable]public class sensors {
        public Transform F_Right;
        public Transform F_Left;
        public Transform B_Right;
        public Transform B_Left;

        public sensors(Transform F_Right, Transform F_Left, Transform B_Right, Transform B_Left) {
            this.F_Right = F_Right;
            this.F_Left = F_Left;
            this.B_Right = B_Right;
            this.B_Left = B_Left;
        }
    }
    /// <summary>
    /// Stored and returned by CarsBehavior; nothing in this class branches on it.
    /// </summary>
    public enum status { Passive, Defensive, Offensive };

    [Header("-- Collision Anim --")]
    [SerializeField] private Animator AnimComp; //--- apvie animācijas
    [SerializeField]private Transform CollisSparks;
    [SerializeField] private Transform FrontBackCollSmoke;

    [Header("--Sensors Gizmos --")]
    [SerializeField]private sensors aiSensors;

    [Header("-- citi --")]
    [SerializeField]LayerMask CollisLayer;
    /// <summary>
    /// Seconds after Start during which collisions cause no damage; Update counts it down and
    /// clears invincible at zero.
    /// </summary>
    private float InvincibilityTimer = 1f;
    /// <summary>
    /// Length in seconds of the white hit flash; Update counts it down while GotHit is set and puts
    /// it back to 0.1 when the flash ends.
    /// </summary>
    private float hitTime = 0.1f;
    [SerializeField] private status ThisCarsBehavior;
    /// <summary>
    /// Material instance of the SimpleCare child and its starting _Color, kept so ReplaceTexture
    /// can restore the look after a flash.
    /// </summary>
    private Material CarMaterial;
    public Texture CarTexture;
    private Color CarMatColor;
    private Texture NullImg;

    private bool GotHit;
    private bool atFront;
    private bool atBack;
    private bool atRight_F;
    private bool atRight_B;
    private bool atLeft_F;
    private bool atLeft_B;
    private bool invincible;
    private bool hitAtFront;
    private bool hitAtRight;
    private bool hitAtLeft;
    private bool hitAtBack;
    /// <summary>
    /// Gates each side's reaction in OnCollisionEnter; this class only sets it at its declaration.
    /// </summary>
    private bool CountInColision = true;

    /// <summary>
    /// Last transform this car collided with; set in OnCollisionEnter and cleared only by
    /// resetCollision.
    /// </summary>
    private Transform collObj;
    /// <summary>
    /// Car last seen ahead by the forward rays; kept until it drifts out of range, even on frames
    /// when the rays miss.
    /// </summary>
    private Transform frontObj;
    TrafikCarSkin CarSkinControl;

    TraficCarControl thisCarContr;

    private int hitCount;

    /// <summary>
    /// Set once by any contact with a Player-tagged object and never cleared in this class.
    /// </summary>
    private bool carHitByPlayer;


    void Start()
    {
        // Starts the one-second grace period counted down in Update.
        invincible = true;
        thisCarContr = GetComponent<TraficCarControl>();
        NullImg = NullTexture();

        SetUpCarSkin();
    }

    void SetUpCarSkin() { //------ uzstāda simpla cara lietotāja skin, ja tas ir kultastrovas, tās paņem savu

        // Searches only direct children of the Animator's object for one named SimpleCare. If none
        // exists, CarSkinControl stays null and ReplaceTexture does nothing. With several matches,
        // the last one wins.
        foreach (Transform child in AnimComp.transform) {//---- viena no animācijas zēnam ir, simple mašīna, iekš kuras ir gan skripts, gan paraustuliki.
            if(child.name == "SimpleCare") {
                CarSkinControl = child.GetComponent<TrafikCarSkin>(); //---- palaidnātas klases pie material etusarkumulacijiem
                // Reading .material gives this renderer its own material instance, so recolouring
                // it affects only this car.
                CarMaterial = child.GetComponent<MeshRenderer>().material;
                CarMatColor = CarMaterial.GetColor("_Color");
            }
        }
    }

    void Update()
    {
        if (invincible)
        { //--- notiek, ja tikko sakām spēli
            if (InvincibilityTimer > 0)
            {
                InvincibilityTimer -= Time.deltaTime;
            }
            else
            {
                invincible = false;
            }
        }

        if (GotHit){ //--- bulžām spēlē notikā ar garīgu efektu, kad škumapam kādam, basa spēlētājam.

            // Example: at 60 fps the 0.1 s flash lasts about six frames before ReplaceTexture
            // restores the skin.
            if (hitTime > 0) {
                hitTime -= Time.deltaTime;
            } else
            {
                hitTime = 0.1f;
                GotHit = false;
                ReplaceTexture();
            }
        }

        //--- ja auto hitpointi ir pabeidizas, noņem animācijas, kuras bija atrauktas uz mašīnas, lai palai to tuluit neskrieno, līdz tas saģēt droni, vai notrpojiina, kā eļļas ienāšana vai feniks marketā.
        if (thisCarContr.GetHitpoints() <= 0 && AnimComp)
        {
            // Runs every frame once hitpoints reach zero, so the animator stays stopped.
            AnimComp.Stop();
        }
    }

    void FixedUpdate()
    {
        RaycastHit hit;

        //-- šī pirmā adļa visas, ir raycasti, kas tiek velti apkārt mašīnai, un tiek cheekots, vai mašīnai pa kreisi, pa labi, pa aizturi, uz pirms, ir citas mašīnas.

        Vector3 dir = Vector3.zero;
        // Side rays reach 4 units; the front and back rays later reuse this value as 6.
        float checkDistance = 4;

        // Ray directions are world axes, not the car's own, so the sensors assume the car is
        // aligned with world +z.
        dir.x = 1; //--- right?
        if (Physics.Raycast(aiSensors.F_Right.position, dir, out hit, checkDistance, CollisLayer))
        {
            atRight_F = true;
        } else
        {
            atRight_F = false;
        }

        dir.x = -1;
        if (Physics.Raycast(aiSensors.F_Left.position, dir, out hit, checkDistance, CollisLayer))
        {
            atLeft_F = true;
        }
        else
        {
            atLeft_F = false;
        }

        dir.z = 0;

        dir.x = 1;
        if (Physics.Raycast(aiSensors.B_Right.position, dir, out hit, checkDistance, CollisLayer))
        {
            atRight_B = true;
        }
        else
        {
            atRight_B = false;
        }

        dir.x = -1;
        if (Physics.Raycast(aiSensors.B_Left.position, dir, out hit, checkDistance, CollisLayer))
        {
            atLeft_B = true;
        }
        else
        {
            atLeft_B = false;
        }

        //---------------
        dir = Vector3.up * 0.5f;
        checkDistance += 2;
        Vector3 RaySpacing = Vector3.right * 0.5f;
        //-------------------

        if (frontObj != null) {

            // Forgets the car ahead once it is more than 8 units (6 + 2) from this car's origin.
            float dist = Vector3.Distance(frontObj.position, transform.position);
            if (dist > checkDistance + 2) {
                frontObj = null;
            }
        }

        // Two parallel forward rays, 0.5 up and 0.5 to each side of the centre. The first decides
        // atFront outright; the second can only set it true, so a car seen by either ray counts.
        if (Physics.Raycast(transform.position + dir + RaySpacing, Vector3.forward, out hit, checkDistance, CollisLayer))
        {
            atFront = true;
            frontObj = hit.transform;
        } else
        {
            atFront = false;
        }

        RaySpacing.x *= -1;

        if (Physics.Raycast(transform.position + dir + RaySpacing, Vector3.forward, out hit, checkDistance, CollisLayer))
        {
            atFront = true;
            frontObj = hit.transform;
        }

        // A single backward ray from the centre, 0.5 up, with the same 6-unit reach.
        if (Physics.Raycast(transform.position + dir, Vector3.back, out hit, checkDistance, CollisLayer))
        {
            atBack = true;
        } else
        {
            atBack = false;
        }
    }

    void OnCollisionEnter(Collision collis)
    {

        // Outside gameplay time the component removes itself, so this car stops sensing and
        // reacting to collisions for good.
        if (!UserManager.Instanc.GamePlayTime()) { //--- nonēm scenarijuz, kur spēlētājam nav brives, braukšanas laik nav 8s, un visām ai kolīzijām tiek atņemstas iepseijas.
            Destroy(this);
            return;
        }

        if (GetComponent<TraficCarControl>().CarDestroid() || !UserManager.GameEnabled) {
            return;
        }

        // Contacts with a car whose controller is disabled are ignored entirely.
        if (collis.transform.GetComponent<TraficCarControl>()) {
            if (!collis.transform.GetComponent<TraficCarControl>().enabled) //---- ja vēl mašīnai, nav neaktīvva kustības scenārijā, tā iespaido, citas.
                return;
        }

        // Recorded before the invincibility test, so a player touch during the grace period still
        // counts.
        if (collis.gameObject.tag == "Player" && !carHitByPlayer) {
            carHitByPlayer = true;
        }

        // Because && binds tighter than ||, this reads: not invincible and the other object is
        // tagged Player, AI_Racer or AI_Trafick.
        if (!invincible && collis.gameObject.tag == "Player" || (!invincible && collis.gameObject.tag == "AI_Racer" || !invincible && collis.gameObject.tag == "AI_Trafick"))
        {
            // Hits only count while the active quest is neither completed nor failed.
            if(!QwestManager.Instanc.GetActiveQwest().Completed && !QwestManager.Instanc.FailedToFinish()) { //----- citkārt būts ka ne taktiku, sākās šeit iekš kolīzija, pat pēc spēžu beiguma, tadā veids noņepjam, datu pārņemšanu, kuru retinam viszem, mašīnām un lietotāju.

                collObj = collis.transform; //--- uzmnēsnam kolīzijas objektu;
                // First contact point in world space; sparks and smoke spawn here.
                Vector3 ContPoint = collis.contacts[0].point; //---- sacķīna sadursmes punktu world space

                float Force = 0.1f;
                if (collObj.GetComponent<TraficCarControl>()) {

                    // Example: own index 5 and other 3 gives Force 2. A faster other car gives a
                    // negative value, which the clamp below raises to 0.1. Objects without a car
                    // controller keep 0.1.
                    Force = thisCarContr.GetSpeedIndex() - collObj.GetComponent<TraficCarControl>().GetSpeedIndex(); //--- pašas mašīnas iesipaasilna * objekta. šī aprēkina, cik lielu spēku kolīzija radija. nedrīks izrēķināt infināti.

                }


                if (Force < 0.1f) {
                    Force = 0.1f;
                }


                // Each side is tested on its own, so a contact seen on several sides triggers
                // several animations and damage calls in one event. Damage applies only when
                // either car is tagged Player.
                if (atBack && CountInColision)
                {
                    // Animator parameters are picked by position (0 back, 1 front, 2 right, 3
                    // left), so the controller's parameter order must match.
                    trigerAnimation(0); //--- kolīziju animācija ir aizmasīgi aktivēta. Šai novīdēji paiet, kā caur kolīzijas noteikšanu vēl
                    if (collis.gameObject.tag == "Player" || gameObject.tag == "Player")
                    {
                        ApplayHitDamage(thisCarContr.ReadDamage().Back * Force);
                        
                    }
                    hitAtBack = true;
                }
                if (atFront && CountInColision)
                {
                    trigerAnimation(1);
                    if (collis.gameObject.tag == "Player" || gameObject.tag == "Player")
                    {
                        ApplayHitDamage(thisCarContr.ReadDamage().Front * Force);
                    }
                    hitAtFront = true;
                }
                if (atRight_F || atRight_B)
                {
                    if (CountInColision)
                    {
                        trigerAnimation(2);
                        if (collis.gameObject.tag == "Player" || gameObject.tag == "Player")
                        {
                            ApplayHitDamage(thisCarContr.ReadDamage().Right * Force);
                        }
                        hitAtRight = true;
                    }

                }
                if (atLeft_F || atLeft_B)
                {
                    if (CountInColision)
                    {
                        trigerAnimation(3);
                        if (collis.gameObject.tag == "Player" || gameObject.tag == "Player")
                        {
                            ApplayHitDamage(thisCarContr.ReadDamage().Left * Force);
                        }
                        hitAtLeft = true;
                    }

                }

                // Sound, sparks and the session hit statistic happen only for player-driven cars.
                if (thisCarContr.ThisDriverType() == myClass.driverType.PLAYER_)
                {

                    SoundManager.Instanc.PlaySoundOfType(SoundManager.soundType.Crash); //---- creates sounds for crash + set volume

                    CreatSparks(collis.transform, ContPoint);
                    UserManager.PlayTimeStats.hitCount++;
                }

                // Counts every qualifying collision, whichever side was hit.
                hitCount++;
            }
        }
    }

    /// <summary>
    /// Chooses the look from GotHit: the blank texture and white while it is set; otherwise the
    /// skin and saved colour, plus a DontGetHit report to QwestManager for a player car.
    /// </summary>
    void ReplaceTexture()
    {
        if(!CarSkinControl) {
            return;
        }

        if (CarSkinControl.CarSkin != null)
        {
            CarTexture = CarSkinControl.CarSkin;
            if (GotHit)
            {
                CarMaterial.mainTexture = NullImg;
                CarMaterial.SetColor("_Color", Color.white);
            }
            else
            {
                CarMaterial.mainTexture = CarTexture;
                CarMaterial.SetColor("_Color", CarMatColor);
                if (GetComponent<PlayerCarControl>())
                {
                    QwestManager.Instanc.ChekInwolment(InGame.myClass.requirement.DontGetHit);
                }
            }
        }
    }

    private void CreatSparks(Transform collObj, Vector3 collPos)
    {
        // Sparks and the flash appear only above 0.1 hitpoints. Each spark gets SelfDestroy and is
        // parented to the other object so it moves with it.
        if (thisCarContr.GetHitpoints() > 0.1f)
        {
            GameObject spark = Instantiate(CollisSparks.gameObject, collPos, Quaternion.identity);
            spark.AddComponent<SelfDestroy>();
            spark.transform.SetParent(collObj.transform);
            GotHit = true;
            ReplaceTexture();
        }

        if(FrontBackCollSmoke) {
            CrateCollSmoke(collObj, collPos);
        }
    }

    void CrateCollSmoke(Transform collObj, Vector3 collPos) {

        if (thisCarContr.GetHitpoints() > 0.1f) {

            // hitAtFront and hitAtBack stay set from earlier hits until resetCollision, so a later
            // side-only hit can still spawn smoke.
            if(hitAtFront || hitAtBack) {
                GameObject smoke = Instantiate(FrontBackCollSmoke.gameObject, collPos, Quaternion.identity);
                smoke.AddComponent<SelfDestroy>();
                smoke.transform.SetParent(collObj.transform);
            }
        }
    }

    private Texture NullTexture()
    { //--- noticā  ((((Nullee))))
        // A 2×2 ARGB32 texture without mipmaps whose pixels are never written before Apply; used
        // as the flash texture.
        Texture2D myTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        myTexture.Apply();
        return myTexture;
    }

    void ApplayHitDamage(float damag)
    {
        // Delivered to any Damaghe method on this GameObject's components; with no receiver, the
        // message is dropped without error.
        gameObject.SendMessage("Damaghe", damag, SendMessageOptions.DontRequireReceiver);
    }

    void trigerAnimation(int AnimNr)
    {
        AnimComp.SetTrigger(AnimComp.parameters[AnimNr].name);
    }

    public bool isItPlayingAnim()
    {

        return AnimComp.GetCurrentAnimatorStateInfo(0).length > AnimComp.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    /// <summary>
    /// Clears the hit-side flags and the remembered collision object; this class never calls it, so
    /// other scripts own this reset.
    /// </summary>
    public void resetCollision()
    {
        hitAtFront = false;
        hitAtBack = false;
        hitAtLeft = false;
        hitAtRight = false;
        collObj = null;
    }

    public status CarsBehavior()
    {
        return ThisCarsBehavior;
    }

    public Transform GetCollisionObj()
    {
        return collObj;
    }

    public Transform GetCarObjAtFront() {
        return frontObj;
    }

    public sensors GetSensors() {
        return aiSensors;
    }

    public bool CarGotHit()
    {
        return GotHit;
    }

    public int GetHitCount() {
        return hitCount;
    }

    public bool GetHitBuyPlayer()
    {
        return carHitByPlayer;
    }

    /// <summary>
    /// The sensor getters reflect the most recent FixedUpdate.
    /// </summary>
    public bool isCarAtFront()
    {
        return atFront;
    }
    public bool isCarAtFrontLeft()
    {
        return atLeft_F;
    }
    public bool isCarAtFrontRight()
    {
        return atRight_F;
    }
    public bool isCarAtBack()
    {
        return atBack;
    }
    public bool isCarAtBackLeft()
    {
        return atLeft_B;
    }
    public bool isCarAtBackRight()
    {
        return atRight_B;
    }
    /// <summary>
    /// The hit getters stay true until resetCollision runs.
    /// </summary>
    public bool GotHitFront()
    {
        return hitAtFront;
    }
    public bool GotHitBack()
    {
        return hitAtBack;
    }
    public bool GotHitRight()
    {
        return hitAtRight;
    }
    public bool GotHitLeft()
    {
        return hitAtLeft;
    }

}
