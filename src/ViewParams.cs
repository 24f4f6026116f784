/// <summary>
/// Base of the parameters handed to a view when it is shown.
/// </summary>
public class ViewParams
{
}
