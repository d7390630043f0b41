// The soft-foam building (unit type 25): a pressurised building.
public class bld_softFoam : bld_pressurised
{
}
