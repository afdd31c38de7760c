namespace BigPrint
{
  /// <summary>
  /// The unit the user chooses for distances, sizes and pixel pitch.
  /// </summary>
  public enum UnitType
  {
    Cm, Mm, Inch
  }

}
