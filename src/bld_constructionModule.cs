// The construction module (unit type 29): a pressurised building.
public class bld_constructionModule : bld_pressurised
{
}
