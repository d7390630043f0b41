// The kitchen (unit type 30): a pressurised building.
public class bld_kitchen : bld_pressurised
{
}
