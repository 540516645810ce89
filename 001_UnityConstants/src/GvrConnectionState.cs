/// <summary>
/// Connection states, with Error at minus one and Disconnected through Connected at zero to three.
/// </summary>
public enum GvrConnectionState
{
    Error = -1,
  Disconnected = 0,
  Scanning = 1,
  Connecting = 2,
  Connected = 3,
}
