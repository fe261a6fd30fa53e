/*
 * Holds the data-value name that ConfigReader.GetBlockIndex maps to block 0.
 */
namespace CLMDevice 
{ 
    public class Constants
    {
        public Constants()
        { }
        public static string DateTime = "DateTime";
    }
}
