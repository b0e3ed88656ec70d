namespace CaltaNor.Library
{
  // This is the Text Capture type selector 
  internal static class TextCaptureTypes
  {
    // Capture with a point
    internal const string POINT = "P";

    // Capture in an area
    internal const string AREA = "A";

    // Capture with a window title
    internal const string WINDOW = "W";
  }

}
