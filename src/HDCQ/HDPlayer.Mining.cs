/*
 * Every member here throws NotImplementedException when called. Because none is async, the
 * Task-returning members throw at the call instead of returning a faulted Task. No member reads or
 * changes Data.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <MiningInfo> GetMiningInfo() => throw new NotImplementedException();
        public Task <List <Mining> > GetMining(int val) => throw new NotImplementedException();
        public Task <List <Item> > DigMining(int key, int hang, int lie, int id) => throw new NotImplementedException();
        public Task PickMining(int key, int hang, int lie) => throw new NotImplementedException();
        /// <summary>
        /// The data list is never enumerated, so a null list and an empty one behave the same.
        /// </summary>
        public Task PickAllMining(List <MiningDig> data) => throw new NotImplementedException();
        public void SaveScroller(string str) => throw new NotImplementedException();
        public Task <StartAutoDig> StartAutoDig(int count) => throw new NotImplementedException();
        public void OccupyMining(int key, int hang, int lie) => throw new NotImplementedException();
        public void PickOccupyMining(int id) => throw new NotImplementedException();
        public Task <Item> FasterAutoDig() => throw new NotImplementedException();
    }
}
