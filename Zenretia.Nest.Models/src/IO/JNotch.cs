namespace Zenretia.Nest.IO;

public class JNotch
{
}
