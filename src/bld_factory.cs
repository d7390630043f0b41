// The factory (unit type 28): a pressurised building.
public class bld_factory : bld_pressurised
{
}
