/*
 * Plain holder for a volume, three splitter distances and a tracking flag; the constructor starts
 * every int at -1 and the flag at true.
 */
namespace FaceAndLips
{
    internal sealed class LocalSettings
    {
        public int Volume;
        public int MainSplitContainerDistance;
        public int RenderSplitContainerDistance;
        public int SequenceSplitContainerDistance;
        public bool Tracking;

        public LocalSettings()
        {
            Volume = -1;
            MainSplitContainerDistance = -1;
            RenderSplitContainerDistance = -1;
            SequenceSplitContainerDistance = -1;
            Tracking = true;
        }
    }
}
