namespace BigPrint
{
  /// <summary>
  /// The unit the user chooses for distances, sizes and pixel pitch. Unknown comes first so that
  /// a value never set, such as a monitor size never entered, reads as Unknown.
  /// </summary>
  public enum UnitType
  {
    Unknown, Cm, Mm, Inch
  }

}
