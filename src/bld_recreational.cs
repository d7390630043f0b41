// The recreational building (unit type 26): a pressurised building.
public class bld_recreational : bld_pressurised
{
}
