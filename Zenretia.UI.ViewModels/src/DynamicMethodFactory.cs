using System;

internal sealed class DynamicMethodFactory
{
    internal Type beq;
    internal Type[] ber;
}
