/// <summary>
/// Base of the setup classes.
/// </summary>
public class Setup
{
}
