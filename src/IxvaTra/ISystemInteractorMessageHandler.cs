namespace IxvaTra
{
  /// <summary>
  /// Receives, on the main thread, each message SystemInteractor gets from the platform.
  /// </summary>
  public interface ISystemInteractorMessageHandler
  {
    void OnInteract(InteractionData data);
  }
}
