/*
 * Every member here throws NotImplementedException as soon as it is called. None is async, so the
 * Task-returning members throw at the call itself and never hand back a faulted Task. The void
 * members SetHomeAccess and SetHomeHero throw the same way. None of them reads or writes Data.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        /// <summary>
        /// sid, uid and every other argument are never read, so no range or null check applies.
        /// </summary>
        public Task <HomeInfo> VisitOther(int sid, int uid) => throw new NotImplementedException();
        public Task LeaveHomeMessage(int sid, int uid, string message) => throw new NotImplementedException();
        public Task <List <Item> > BuyFurniture(int id) => throw new NotImplementedException();
        public Task <List <Item> > SellFurniture(int id) => throw new NotImplementedException();
        public Task <bool> SaveHomeInfo(List <furnitureInfo> houseDetail) => throw new NotImplementedException();
        public Task <bool> UpgradeFarmBuilding(int id, int index) => throw new NotImplementedException();
        public Task <List <Item> > PickFarmBuildingProduct(int id, int index) => throw new NotImplementedException();
        public Task <List <Item> > StealFarmProduct(int sid, int uid, int id, int index) => throw new NotImplementedException();
        public Task <List <BibiData> > GetHomeBattleMatchList() => throw new NotImplementedException();
        public Task <List <BibiData> > RefreshHomeBattleMatchList() => throw new NotImplementedException();
        public Task <PvPMatch> AttackHome(int sid, int uid) => throw new NotImplementedException();
        public Task <OccupyInfo> AttackHomeResult(int sid, int uid, bool win) => throw new NotImplementedException();
        public Task <bool> DissolveOccupy() => throw new NotImplementedException();
        public Task AbortOccupy(int sid, int uid) => throw new NotImplementedException();
        public Task <bool> BuyHomeBattleCount() => throw new NotImplementedException();
        public void SetHomeAccess(int access) => throw new NotImplementedException();
        public void SetHomeHero(int hero) => throw new NotImplementedException();
    }
}
