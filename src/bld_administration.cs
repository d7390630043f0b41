// The administration building (unit type 35): a pressurised building.
public class bld_administration : bld_pressurised
{
}
