// The communications building (unit type 11): a pressurised building.
public class bld_comms : bld_pressurised
{
}
