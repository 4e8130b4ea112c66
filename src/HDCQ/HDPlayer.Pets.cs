/*
 * Manages pets in Data.pet: unlockPet holds the owned PetData, and equipPetList holds the ids of
 * equipped pets. Each of the three unlock paths refuses a pet that is already owned and ends in
 * AddPet at level 1, step 1. RaisePet is the shared path for level and step gains and pays first.
 * The boolean chains rely on && short-circuiting, so Pay runs only after the ownership and table
 * checks pass, and AddPet runs only after Pay.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        private PetData Pet(int id)
        {
            return(Data.pet.unlockPet.Find(p => p.ID == id));
        }

        private bool AddPet(int id)
        {
            Data.pet.unlockPet.Add(new PetData { ID = id, Level = 1, Step = 1 });
            return(true);
        }

        private PetData RaisePet(int id, IEnumerable <Item> cost, byte level, byte step)
        {
            var pet = Pet(id);
            if (pet == null || !Pay(cost))
            {
                return(null);
            }
            pet.Level += level;
            pet.Step  += step;
            return(pet);
        }

        public async Task <bool> BuyPet(int petid)
        {
            var row = GameTables.宠物.Find(p => p.ID == petid);
            // Rows with Price 0 cannot be bought here. If the table has no such row, row is null
            // and row.Price throws.
            return(Pet(petid) == null && row.Price > 0 && Pay((int)ItemType.钻石, row.Price) && AddPet(petid));
        }

        public async Task <bool> UnlockPet(int petskillnumber)
        {
            // Picks the free quality-1 row for the given skill type; if none matches, the result
            // is false.
            var row = GameTables.宠物.Find(p => p.SkillType == petskillnumber && p.Quality == 1 && p.Price == 0);
            return(row != null && Pet(row.ID) == null && AddPet(row.ID));
        }

        public async Task <bool> UnlockPlayerPet(int petid)
        {
            // Pays with the item whose id equals the pet id, in the count given by a constant.
            return(Pet(petid) == null && GameTables.宠物.Any(p => p.ID == petid) && Pay(petid, GameTables.Const("宠物碎片数")) && AddPet(petid));
        }

        public async Task UpgradePet(int petid)
        {
            // The PetData result is discarded, so the caller cannot tell whether the level rose.
            RaisePet(petid, new[] { new Item((int)ItemType.金钱, GameTables.Const("宠物升级金币")) }, 1, 0);
        }

        public async Task <PetData> UpgradePet2(int id)
        {
            return(RaisePet(id, new[] { new Item((int)ItemType.钻石, GameTables.Const("宠物升级钻石")) }, 1, 0));
        }

        public async Task <PetData> PromotePet(int id, Item[] arrs)
        {
            return(RaisePet(id, arrs, 0, 1));
        }

        public async Task <bool> EquipPet(int petid)
        {
            var equipped = Data.pet.equipPetList;
            // Rejects pets that are not owned, pets already equipped, and any new pet once the
            // equipped count reaches the constant.
            if (Pet(petid) == null || equipped.Contains(petid) || equipped.Count >= GameTables.Const("宠物出战数"))
            {
                return(false);
            }
            equipped.Add(petid);
            return(true);
        }

        public async Task UnEquipPet(int petid)
        {
            Data.pet.equipPetList.Remove(petid);
        }

        public void LaunchPetSkill(int petId)
        {
            if (Data.pet.equipPetList.Contains(petId))
            {
                // Only equipped pets reach Pay, and its result is ignored.
                Pay((int)ItemType.钻石, GameTables.Const("宠物技能钻石"));
            }
        }
    }
}
