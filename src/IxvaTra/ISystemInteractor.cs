namespace IxvaTra
{
  /// <summary>
  /// The bridge to the platform's own side; SystemInteractor implements it.
  /// </summary>
  public interface ISystemInteractor
  {
  }
}
