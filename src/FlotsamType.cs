/// <summary>
/// Two kinds of flotsam, Ring and Wood, with values 0 and 1.
/// </summary>
public enum FlotsamType
{
    Ring,
    Wood
}
