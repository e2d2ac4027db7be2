/// <summary>
/// An enum of two game modes, named A and B.
/// </summary>
public enum GameMode { A, B }
