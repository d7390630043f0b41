// The nuclear reactor (bonus building, unit type 44): a pressurised building.
public class bld_nuclear : bld_pressurised
{
}
