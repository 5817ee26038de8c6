namespace Zenretia.Nest.IO;

public class JDrillHole
{
}
