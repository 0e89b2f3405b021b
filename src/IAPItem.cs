/// <summary>
/// Five values, 0 to 4 in declaration order: SCPack01 to SCPack04 and UnlimitedDash. Inserting an
/// entry renumbers those after it.
/// </summary>
public enum IAPItem
{
    SCPack01,
    SCPack02,
    SCPack03,
    SCPack04,
    UnlimitedDash
}
