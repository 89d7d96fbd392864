/// <summary>
/// Identifier strings shared by all item definitions: id, name, description and resource.
/// </summary>
public class ItemDataBase
{
    public string id = string.Empty;
    public string stringNameID = string.Empty;
    public string stringDescID = string.Empty;
    public string resourceID = string.Empty;
}
