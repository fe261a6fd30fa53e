/*
 * Builds two WinCLM folder paths once: one under the user's application data and one under the
 * all-users common application data.
 */
using System;

namespace CLMDevice
{
    public class FileConstants
    {
        public static readonly string ApplicationFolder =
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\WinCLM";

        public static readonly string ApplicationFolderALLUser =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\WinCLM";
    }
}
