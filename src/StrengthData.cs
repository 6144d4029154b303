/// <summary>
/// Plain record of one stamina offer: price, amounts, bonus percent and icon path.
/// </summary>
public class StrengthData
{
    public int id;
    public float price;
    public int count;
    public int orgcount;
    public string desc;
    public int bonus;
    public string coinPath;
}
