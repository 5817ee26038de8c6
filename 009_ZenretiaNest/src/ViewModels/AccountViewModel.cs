namespace Zenretia.Nest.ViewModels;

public class AccountViewModel : ReactiveObject
{
  [Reactive] public string User { set; get; }
  [Reactive] public string Email { set; get; }
  [Reactive] public string Subscription { set; get; }

  public AccountViewModel()
  {
    User = "홍길동";
    Email = $"gildong@mail.example";
  }
}
