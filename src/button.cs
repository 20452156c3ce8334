/// <summary>
/// Declares an empty class named button, with no fields or methods.
/// </summary>
public class button
{
}
