namespace Gvr.Internal {
  /// Contract for GvrController internals, to abstract away underlying implementation
  /// and allow loading various impls based on the target platform and budget.
  internal interface IControllerProvider 
  {
    /// Called to release the connection in anticipation of ReadState not being called.
    void OnPause();

    /// Called to reacquire a connection if OnPause was called previously.
    void OnResume();

    /// Called to perform a read of the controller and populate outState with the result.
    void ReadState(ControllerState outState);
  }
}
