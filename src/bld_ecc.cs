// The ECC (unit type 9): a pressurised building.
public class bld_ecc : bld_pressurised
{
}
