internal sealed class ReflectedMember
{
    internal string signature;
}
