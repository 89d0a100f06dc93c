namespace cyviRel.TechnicianMode
{
    /// <summary>
    /// Holds whether the program runs in technician mode; Program sets it at start from the
    /// registry's TechnicianMode value.
    /// </summary>
    public static class TechnicianModeManager
    {
        private static bool unlocked = false;

        public static void LockOrUnlock(bool technicianMode)
        {
            unlocked = technicianMode;
        }
    }
}
