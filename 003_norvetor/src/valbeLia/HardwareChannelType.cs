using System.Linq;

namespace valbeLia
{
    //Needed to read the hardware types from the logger configuration
    public enum HardwareChannelType
    {
        NotFitted = 0,
        Digital = 1,
        Pressure = 2,
        mA420 = 3
    }
}
