namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <bool> BuyPet(int petid) => throw new NotImplementedException();
        public Task <bool> UnlockPet(int petskillnumber) => throw new NotImplementedException();
        public Task UpgradePet(int petid) => throw new NotImplementedException();
        public Task <PetData> PromotePet(int id, Item[] arrs) => throw new NotImplementedException();
        public Task <PetData> UpgradePet2(int id) => throw new NotImplementedException();
        public Task <bool> EquipPet(int petid) => throw new NotImplementedException();
        public Task UnEquipPet(int petid) => throw new NotImplementedException();
        public Task <bool> UnlockPlayerPet(int petid) => throw new NotImplementedException();
        public void LaunchPetSkill(int petId) => throw new NotImplementedException();
    }
}
