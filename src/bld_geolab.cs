// The geology lab (unit type 32): a pressurised building.
public class bld_geolab : bld_pressurised
{
}
