namespace Obdalin.CYTELIO.OM
{
}
