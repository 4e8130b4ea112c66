/*
 * Keeps at most one SkyIslandProgress per type in playerServerData.skyIsland. ChooseSkyMode adds
 * an entry and AbortSkyMode removes it.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <List <SkyIslandProgress> > GetSkyIslandProgress()
        {
            return(Data.playerServerData.skyIsland);
        }

        public async Task <bool> ChooseSkyMode(int type, int mode)
        {
            var sky = Data.playerServerData.skyIsland;
            // A type that is already chosen is refused, so changing its mode needs an abort first.
            if (sky.Any(s => s.type == type))
            {
                return(false);
            }
            sky.Add(new SkyIslandProgress { type = type, mode = mode });
            return(true);
        }

        public async Task <bool> AbortSkyMode(int type)
        {
            return(Data.playerServerData.skyIsland.RemoveAll(s => s.type == type) > 0);
        }
    }
}
