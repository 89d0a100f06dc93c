/*
 * Lists the two upload modes as an enum.
 */
namespace cyviRel
{
    /// <summary>
    /// By declaration order, direct is 0 and gprsftp is 1.
    /// </summary>
    public enum uploadTypes { direct, gprsftp };
}
