/// <summary>
/// Parameterless delegate returning a bool, used for conditions evaluated by outside code.
/// </summary>
public delegate bool ExternalEvaluation();
