/// <summary>
/// Checks pet, beast and ship calls, each with a fresh Client, against both the server's replies
/// and the player data read straight from Player. Pets: unlocking 5 is refused, a second buy of 501
/// fails, two upgrades leave 101 at level 3, and unequipping 501 leaves only 101. Beasts: the
/// bought id upgrades once to 2, while choosing 9 fails. Ship: two boat upgrades end at boat 1,
/// cannon 2 and 700 gold.
/// </summary>
public class PetBeastShipTests
{
    [Fact]
    public void Pets()
    {
        using var c = new Client();
        Assert.False(c.Ok("UnlockPet", 5));
        Assert.True(c.Ok("UnlockPet", 1) && c.Ok("BuyPet", 501) && c.Ok("EquipPet", 101) && c.Ok("EquipPet", 501));
        Assert.False(c.Ok("BuyPet", 501) || c.Ok("EquipPet", 201));
        c.Call("UpgradePet", 101);
        Assert.Equal(3, (int)c.Call("UpgradePet2", 101)["Level"]);
        c.Call("UnEquipPet", 501);
        Assert.Equal(new[] { 101 }, c.Player.Data.pet.equipPetList);
    }

    [Fact]
    public void Beasts()
    {
        using var c = new Client();
        var id = (int)c.Call("BuyTherion")[0]["id"];
        c.Call("UpgradeTherion", id);
        Assert.True(c.Ok("ChooseTherion", id));
        Assert.False(c.Ok("ChooseTherion", 9));
        Assert.Equal(2, c.Player.Data.playerServerData.therions[id]);
    }

    [Fact]
    public void Ship()
    {
        using var c = new Client();
        c.Call("BuyCannon", 2);
        c.Call("EquipCannon", 2);
        c.Call("UpgradeBoat", new List <Item>(), 50);
        c.Call("UpgradeBoat", new List <Item>(), 100);
        var ship = c.Player.Data.playerServerData.ship;
        Assert.Equal((1, 2, 700), (ship.boat, ship.cannon, c.Player.Data.playerInfo.gold));
    }
}
