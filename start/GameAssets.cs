// Assets of the start (not Unity): the prefabs and settings that Unity would keep under
// Resources and in the project, made in code with the game's own classes; art is a blank
// placeholder.
using System.Collections.Generic;
using InGame;
using UnityEngine;
using static InGame.myClass;
using static GameStart.Build;

namespace GameStart
{
    public static class GameAssets
    {
        // Lane positions, the first the largest (TraficCarControl clamps the player between the ends).
        public static readonly float[] Lanes = { 3.75f, 1.25f, -1.25f, -3.75f };

        public static GameObject Hatchback, Sedan, Truck, Police, Racer, Coin, Nos, SoundBubble;
        public static Transform TargetIndicator, CarMarker;
        public static GameObject FinishLine;
        public static RectTransform ChekPoint;
        public static TileManager.Platform[] Platforms;
        public static List<GameObject> PointsOfInterest;

        static Transform smoke, flame, boostEfx, sparks, collSmoke, explosion, oilSpill, pickupEffect;

        public static int CarsLayer { get { return LayerMask.NameToLayer("Cars"); } }
        public static LayerMask CarMask { get { return (1 << LayerMask.NameToLayer("Cars")) | (1 << LayerMask.NameToLayer("PlayerCar")); } }

        public static void Register()
        {
            Host.MakingAssets = true;
            smoke = Effect("Smoke");
            flame = Effect("Flame");
            boostEfx = Obj("BoostEfx").transform;
            Effect("Particles").transform.SetParent(boostEfx);
            sparks = Effect("Sparks");
            collSmoke = Effect("CollSmoke");
            explosion = Effect("Explosion");
            oilSpill = Obj("OilSpill").transform;
            oilSpill.gameObject.AddComponent<MeshRenderer>();
            pickupEffect = Effect("PickupEffect");
            pickupEffect.gameObject.AddComponent<SelfDestroy>();

            Racer = Car("Racer", false);
            Police = Car("Police", true);
            Truck = Car("Truck", false);
            Hatchback = Car("Hatchback", false);
            Sedan = Car("Sedan", false);

            Coin = Pickup("Coin").gameObject;
            Coin.AddComponent<CointControl>();
            Nos = Pickup("Nos").gameObject;
            Nos.AddComponent<NosBoost>().Set("pickupEffect", pickupEffect);

            SoundBubble = Obj("SoundBubble");
            SoundBubble.AddComponent<SoundBuble>().Sorce = SoundBubble.AddComponent<AudioSource>();

            TargetIndicator = Obj("TargetIndicator").transform;
            TargetIndicator.gameObject.AddComponent<TargetCarIndicator>();
            Obj("Mark", TargetIndicator).AddComponent<MeshRenderer>();
            CarMarker = Obj("CarMarker").transform;
            CarMarker.gameObject.AddComponent<CarMark>();
            Obj("Arrow", CarMarker).AddComponent<MeshRenderer>();

            FinishLine = Obj("FinishLine");
            FinishLine.AddComponent<RoadPoints>().Set("Point", RoadPoints.Type.FinishLine);
            Platforms = new TileManager.Platform[] {
                new TileManager.Platform(TileManager.Platform.Type.Countryside, new GameObject[] { Tile("Road_0", RoadPlatform.Type.Plane), Tile("Road_1", RoadPlatform.Type.Plane) }),
                new TileManager.Platform(TileManager.Platform.Type.Mounten, new GameObject[] { Tile("Mounten_0", RoadPlatform.Type.Mounten), Tile("Mounten_1", RoadPlatform.Type.Mounten), Tile("Mounten_2", RoadPlatform.Type.Mounten) })
            };
            PointsOfInterest = new List<GameObject> { Point("Sign_0", RoadPoints.Type.Sign), Point("Bulding_0", RoadPoints.Type.Bulding),
                Point("Sign_1", RoadPoints.Type.Sign), Point("Bulding_1", RoadPoints.Type.Bulding), Point("Sign_2", RoadPoints.Type.Sign) };

            ChekPoint = (RectTransform)Ui("ChekPoint", null).transform;
            Image("Mark", ChekPoint).gameObject.SetActive(false);

            Resources.Add("Setings/DevSetings", DevSetings());
            Host.MakingAssets = false;
        }

        static Transform Effect(string name)
        {
            GameObject effect = Obj(name);
            effect.AddComponent<ParticleSystem>().duration = 1f;
            Resources.Add("Effects/" + name, effect);
            return effect.transform;
        }

        static GameObject Car(string name, bool police)
        {
            GameObject car = Obj(name);
            car.layer = CarsLayer;
            GameObject body = Obj("Body", car.transform);
            body.layer = CarsLayer;
            BoxCollider box = body.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.7f, 0);
            box.size = new Vector3(1.8f, 1.4f, 4f);
            box.enabled = false;
            CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0, 0.7f, 0);
            capsule.radius = 0.9f;
            capsule.height = 4f;
            capsule.direction = 2;
            Animator animator = body.AddComponent<Animator>();
            foreach (string hit in new[] { "HitBack", "HitFront", "HitRight", "HitLeft" }) { animator.AddParameter(hit); }

            GameObject simple = Obj("SimpleCare", body.transform);
            Material material = new Material();
            material.SetColor("_Color", Color.white);
            material.mainTexture = Texture(name + "_White");
            simple.AddComponent<MeshRenderer>().material = material;
            TrafikCarSkin skin = simple.AddComponent<TrafikCarSkin>();
            skin._CarSkins = new TrafikCarSkin.skin[] {
                new TrafikCarSkin.skin(Color.white, material.mainTexture),
                new TrafikCarSkin.skin(Color.red, Texture(name + "_Red")),
                new TrafikCarSkin.skin(new Color(0, 0, 1), Texture(name + "_Blue"))
            };

            CollisionManager.sensors sensors = new CollisionManager.sensors(
                Obj("F_Right", car.transform, new Vector3(0.8f, 0.5f, 1.9f)).transform, Obj("F_Left", car.transform, new Vector3(-0.8f, 0.5f, 1.9f)).transform,
                Obj("B_Right", car.transform, new Vector3(0.8f, 0.5f, -1.9f)).transform, Obj("B_Left", car.transform, new Vector3(-0.8f, 0.5f, -1.9f)).transform);

            TraficCarControl control = car.AddComponent<TraficCarControl>();
            control.Set("Smoke", smoke).Set("Flame", flame).Set("CarBoostEfx", boostEfx).Set("AnimComp", animator).Set("CarScinControler", skin)
                .Set("RoadLinesPos", new List<float>(Lanes));
            car.AddComponent<CollisionManager>().Set("AnimComp", animator).Set("CollisSparks", sparks).Set("FrontBackCollSmoke", collSmoke)
                .Set("aiSensors", sensors).Set("CollisLayer", CarMask);
            car.AddComponent<CarDestructions>().Set("OilSpillObj", oilSpill).Set("CarExplosion", explosion).Set("DamageColor", new Color(0.1f, 0.1f, 0.1f));
            car.AddComponent<Rigidbody>();

            if (police)
            {
                GameObject liths = Obj("Liths", car.transform);
                GameObject red = Obj("Red", liths.transform);
                GameObject blue = Obj("Blue", liths.transform);
                red.SetActive(false);
                blue.SetActive(false);
                control.Set("PoliceLights", liths.AddComponent<PoliceCarLiths>().Set("Liths", new GameObject[] { red, blue }));
            }
            Resources.Add("Cars/" + name, car);
            return car;
        }

        static Transform Pickup(string name)
        {
            GameObject pickup = Obj(name);
            BoxCollider collider = pickup.AddComponent<BoxCollider>();
            collider.size = new Vector3(2, 2, 2);
            collider.isTrigger = true;
            Obj("Mesh", pickup.transform).AddComponent<MeshRenderer>();
            Resources.Add("Pickups/" + name, pickup);
            return pickup.transform;
        }

        static GameObject Tile(string name, RoadPlatform.Type type)
        {
            GameObject tile = Obj(name);
            tile.AddComponent<RoadPlatform>().Set("roadType", type);
            Obj("Road", tile.transform).AddComponent<MeshRenderer>();
            if (type == RoadPlatform.Type.Mounten)
            {
                GameObject decorations = Obj("Decorations", tile.transform);
                Obj("Left", decorations.transform);
                Obj("Right", decorations.transform);
            }
            Resources.Add("Tiles/" + name, tile);
            return tile;
        }

        static GameObject Point(string name, RoadPoints.Type type)
        {
            GameObject point = Obj(name);
            point.AddComponent<RoadPoints>().Set("Point", type);
            Resources.Add("Points/" + name, point);
            return point;
        }

        // Car sets, quests of the four modes and the world's spawn settings.
        static GameObject DevSetings()
        {
            GameObject setings = Obj("DevSetings");

            CarSetings cars = Obj("Cars", setings.transform).AddComponent<CarSetings>();
            AnimationCurve linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
            cars.Set("AxelerationCurve", linear).Set("BrackeCurve", linear).Set("HitDamage", new Damage(50, 50, 30, 30))
                .Set("POLICE", new[] { Entry(Police, "A police interceptor.", 0.15f, 0.6f, 0.35f, 0.3f, 0.4f, 220, 180, carType.PoliceCar, 15000) })
                .Set("RACECARS", new[] { Entry(Racer, "The fastest car on the road.", 0.2f, 0.7f, 0.45f, 0.4f, 0.5f, 260, 150, carType.RaceCar, 25000) })
                .Set("TRAFICARS", new[] {
                    Entry(Hatchback, "Small and quick.", 0.15f, 0.5f, 0.3f, 0.2f, 0.3f, 160, 100, carType.CivilCar, 5000),
                    Entry(Sedan, "A family car.", 0.12f, 0.5f, 0.35f, 0.25f, 0.3f, 180, 130, carType.CivilCar, 9000),
                    Entry(Truck, "Slow and strong.", 0.08f, 0.6f, 0.2f, 0.1f, 0.2f, 140, 250, carType.HeavyTruck, 12000) });

            GameObject qwests = Obj("Qwests", setings.transform);
            qwests.AddComponent<QwestSetings>()
                .Set("FreeDriveQwests", new[] {
                    Qwest("Free Ride", "Drive as far as you can. Your first crash ends the ride.", qwestType.FreeRide, Part(requirement.DontGetDestroyd, 0, 5, 0)),
                    Qwest("Free Ride II", "Drive on through heavier traffic.", qwestType.FreeRide, Part(requirement.DontGetDestroyd, 0, 5, 0)) })
                .Set("TimeTrial", new[] {
                    Qwest("Time Trial", "Reach each checkpoint before the clock runs out.", qwestType.TimeTrial, Part(requirement.FinishInTime, 100, 0, 40), Part(requirement.FinishInTime, 100, 0, 30)),
                    Qwest("Time Trial II", "The long run to the finish line.", qwestType.TimeTrial, Part(requirement.FinishInTime, 700, 3, 0), Part(requirement.FinishInTime, 700, 3, 0), Part(requirement.FinishInTime, 700, 3, 0)) })
                .Set("ArcadeQwests", new[] {
                    Qwest("Arcade", "Destroy the marked car before the clock runs out.", qwestType.Arcade, Targets(Part(requirement.DestroydTarget, 1, 2, 0), new target("Hatchback", Hatchback, Texture("TargetSkin")))),
                    Qwest("Arcade II", "Destroy two marked cars.", qwestType.Arcade, Targets(Part(requirement.DestroydTarget, 2, 2, 0), new target("Sedan", Sedan, Texture("TargetSkin")))) })
                .Set("PoliceQwests", new[] {
                    Qwest("Police Chase", "Catch the racer and stop it with your lights on.", qwestType.PoliceChase, Targets(Part(requirement.StopTarget, 100, 2, 0, TaskType.ACTIVE, 80), new target("Racer", null, null))),
                    Qwest("Police Chase II", "Stay on the racer's tail until the time runs out.", qwestType.PoliceChase, Targets(Part(requirement.StopTarget, 100, 1, 0, TaskType.PASIVE, 90), new target("Racer", null, null))) });
            qwests.AddComponent<TimeTrialProgresion>();

            ObstacleSetings world = Obj("World", setings.transform).AddComponent<ObstacleSetings>();
            world.Set("Spawn", new ObstacleSetings.Obstacls(2f, 4f, new[] {
                new ObjSpawnManager.Spawn(ObjSpawnManager.spawnType.Trafick, Sedan, 5),
                new ObjSpawnManager.Spawn(ObjSpawnManager.spawnType.Trafick, Truck, 2) }));
            return setings;
        }

        static CarSetings.trafic Entry(GameObject prefab, string description, float axel, float brack, float agility, float turbo, float boost, float maxSpeed, float hitpoints, carType type, int price)
        {
            Engane engane = new Engane(0, turbo, boost, agility, maxSpeed, hitpoints, type, price);
            engane.axelStrength = axel;
            engane.brackStrength = brack;
            CarSetings.trafic entry = new CarSetings.trafic(engane, prefab);
            entry.Name = prefab.name;
            entry.carStoreInfo = new CarSetings.storeInfo(prefab.name, Texture(prefab.name + "_Logo"), description, price, false);
            return entry;
        }

        static qwest Qwest(string name, string description, qwestType type, params item[] parts)
        {
            return new qwest(name, description, type, new List<item>(parts), false, false);
        }

        static item Part(requirement need, int amount, int min, int sec, TaskType involment = TaskType.PASIVE, float speedLimit = 90)
        {
            return new item("Part", "", Sprite("QwestIcon"), new[] { need }, new target[0], speedLimit, involment, CountDefin.Distanc, amount, min, sec, false, false, false);
        }

        static item Targets(item part, params target[] targets)
        {
            part.AllTargets = targets;
            return part;
        }
    }
}
