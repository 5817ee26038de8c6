// Stand-in for ReactiveValidation's contracts: an object that carries a validator, the validator, and its messages.
namespace ReactiveValidation;

public interface IValidatableObject
{
    IObjectValidator? Validator { get; set; }

    void OnPropertyMessagesChanged(string propertyName);
}

public interface IObjectValidator : IDisposable
{
    bool IsValid { get; }

    bool HasAnyMessages { get; }

    void Revalidate();

    IEnumerable<ValidationMessage> GetMessages();

    IEnumerable<ValidationMessage> GetMessages(string propertyName);
}

public class ValidationMessage
{
    public ValidationMessage(string text) => Text = text;

    public string Text { get; }

    public override string ToString() => Text;
}
