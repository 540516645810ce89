using UnityEngine.EventSystems;

/// The IGvrPointerHoverHandler interface defines methods that are called when
/// the pointer controller is hovering over an object. Implement the
/// IGvrPointerHoverHandler on your EventSystem handlers to get notified when
/// the pointer is hovering over an object.
public interface IGvrPointerHoverHandler : IEventSystemHandler {
  /// Called when a raycast from the pointing device hits a particular object.
  /// @param eventData EventSystem representation of the current pointer
  /// state.
  void OnGvrPointerHover(PointerEventData eventData);
}
