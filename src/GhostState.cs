/// <summary>
/// Enumerator that holds possible ghost behaviour states
/// </summary>
public enum GhostState { Chase, Scatter, Frightened, Dead, Sleep, Stop }
