using System;

namespace Zenretia.Common.Exceptions;

public class ZenretiaException : Exception
{
    string _caption = string.Empty;
    string _friendlyMessage = string.Empty;

    public string Caption { get => _caption; set => _caption = value; }
    public bool HasCaption => Caption?.Length > 0;

    public string FriendlyMessage { get => _friendlyMessage; set => _friendlyMessage = value; }
    public bool HasFriendlyMessage => FriendlyMessage?.Length > 0;

    public ZenretiaException(System.String Message, System.String? Caption = null, System.String? FriendlyMessage = null, System.Exception? InnerException = null)
        : base(Message, InnerException)
    {
        this.Caption = Caption ?? string.Empty;
        this.FriendlyMessage = FriendlyMessage ?? string.Empty;
    }
}
