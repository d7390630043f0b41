// The station (unit type 33): a pressurised building.
public class bld_station : bld_pressurised
{
}
