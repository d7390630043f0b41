// The clinic (unit type 40): a pressurised building.
public class bld_clinic : bld_pressurised
{
}
