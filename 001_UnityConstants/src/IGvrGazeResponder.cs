using UnityEngine;

/// <summary>
///  The IGvrGazeResponder interface defines methods that are called when a gaze
///  pointer is hovering over an object. 
///  </summary>
public interface IGvrGazeResponder {
  /// <summary>
  /// Called when the gaze pointer begins hovering over an object.
  /// </summary>
  void OnGazeEnter();

  /// <summary>
  /// Called when the gaze pointer stops hovering over an object.
  /// </summary>
  void OnGazeExit();

  /// <summary>
  /// Called when the user completes a gaze interaction with an object.
  /// </summary>
  void OnGazeTrigger();
}
