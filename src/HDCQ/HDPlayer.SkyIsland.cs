namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <SkyIslandProgress> > GetSkyIslandProgress() => throw new NotImplementedException();
        public Task <bool> ChooseSkyMode(int type, int mode) => throw new NotImplementedException();
        public Task <bool> AbortSkyMode(int type) => throw new NotImplementedException();
    }
}
