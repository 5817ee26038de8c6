namespace Zenretia.Interface;

public interface IContext
{
}
