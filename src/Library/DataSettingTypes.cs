namespace CaltaNor.Library
{
  // This is the Application data setting type selector 
  internal static class DataSettingTypes
  {
    // Items
    internal const string ITEM = "I";

    // Vehicle Years
    internal const string YEAR = "Y";

    // Vehicle Makes
    internal const string MAKE = "M";

    // Vehicle Models
    internal const string MODEL = "O";

    // Part Types
    internal const string PARTTYPE = "P";

    // Vehicle Systems
    internal const string SYSTEM = "S";
  }

}
