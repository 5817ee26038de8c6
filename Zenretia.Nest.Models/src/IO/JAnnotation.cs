namespace Zenretia.Nest.IO;

public class JAnnotation
{
}
