/*
 * A skin's colours: a main and a secondary colour string ("RRGGBB") for each TerraceMaterialType
 * id.
 */

public class OS_Skin
{
    private string[] mainProperty;
    private string[] secondaryProperty;

    public OS_Skin(string[] mainProperty, string[] secondaryProperty)
    {
        this.mainProperty = mainProperty;
        this.secondaryProperty = secondaryProperty;
    }

    public string getMainPropertyById(int id)
    {
        return mainProperty[id];
    }

    public string getSecondaryPropertyById(int id)
    {
        return secondaryProperty[id];
    }
}
