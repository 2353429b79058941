using GameStart;
using InGame;
using UnityEngine;
using Xunit;

// CollisionManager's damage by side: the side's Damage value times the force, only when the player is one side.
public class CollisionRuleTests : RaceTest
{
    // A time trial on an empty road, the player driving in the given end lane; each side has its own damage.
    static void Drive(float lane)
    {
        StartRace("TimeTrial");
        ClearRoad();
        myClass.Damage damage = Loader._Inst.Damage;
        damage.Front = 30;
        damage.Back = 20;
        damage.Right = 15;
        damage.Left = 10;
        Do("hold UpArrow 3", lane > 0 ? "hold RightArrow 1.5" : "hold LeftArrow 1.5");
    }

    // A Sedan (speed index 0 when placed) placed just touching the player (the side sensors sit 0.1 inside the body).
    [Theory]
    [InlineData("Front", 3.75f, 0f, 3.5f, 30)]
    [InlineData("Front", -3.75f, 1f, 3.5f, 30)]
    [InlineData("Back", 3.75f, 0f, -3.5f, 20)]
    [InlineData("Right", -3.75f, 1.75f, 0f, 15)]
    [InlineData("Left", 3.75f, -1.75f, 0f, 10)]
    public void ThePlayerHitOnASideLosesThatSidesDamageTimesTheForce(string side, float lane, float dx, float z, float damage)
    {
        Drive(lane);
        float force = Car.GetSpeedIndex();
        Assert.InRange(force, 0.3f, 0.8f);
        Traffic(GameAssets.Sedan, Car.transform.position.x + dx, z);
        Do("wait 0.02");
        Assert.Equal(1 - damage * force / 100, Car.GetHitpoints(), 3);
        Assert.Equal("Hit" + side, Car.transform.GetChild(0).GetComponent<Animator>().LastTrigger);
        Assert.Equal(1, UserManager.PlayTimeStats.hitCount);
    }

    [Fact]
    public void AForceBelowATenthCountsAsATenth()
    {
        Drive(3.75f);
        Do("hold DownArrow 2");
        Assert.Equal(0, Car.GetSpeedIndex());
        Traffic(GameAssets.Sedan, 3.75f, -3.5f);
        Do("wait 0.02");
        Assert.Equal(1 - 20 * 0.1f / 100, Car.GetHitpoints(), 3);
    }

    [Fact]
    public void TwoTrafficCarsHittingEachOtherTakeNoDamage()
    {
        Drive(3.75f);
        Do("hold DownArrow 2");
        TraficCarControl ahead = Traffic(GameAssets.Sedan, -3.75f, 20);
        Do("wait 1.5");
        int speed = ahead.GetActualSpeed();
        Traffic(GameAssets.Truck, -3.75f, ahead.transform.position.z - 3.5f);
        Do("wait 0.02");
        // The car hit from behind is pushed on: 40 more to its speed (133 km/h shown) in that frame.
        Assert.InRange(ahead.GetActualSpeed(), speed + 133, speed + 134);
        Assert.Equal(1, ahead.GetComponent<CollisionManager>().GetHitCount());
        Assert.Equal("HitBack", ahead.transform.GetChild(0).GetComponent<Animator>().LastTrigger);
        Assert.Equal(1, ahead.GetHitpoints());
        Assert.Equal(1, Car.GetHitpoints());
    }
}
