namespace valbeLia
{
    //These are used on the script
    public enum TransientLoggingModes
    {
        Simple = 0,
        ThresholdSlow = 1,
        ROCSlow = 2,
        ThresholdFast = 3,
        ROCFast = 4
    }
}
