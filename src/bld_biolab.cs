// The biology lab (unit type 31): a pressurised building.
public class bld_biolab : bld_pressurised
{
}
