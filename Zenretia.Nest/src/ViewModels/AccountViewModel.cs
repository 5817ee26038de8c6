namespace Zenretia.Nest.ViewModels;

public partial class AccountViewModel : ReactiveObject
{
  [Reactive] public partial string User { set; get; }
  [Reactive] public partial string Email { set; get; }
  [Reactive] public partial string Subscription { set; get; }

  public AccountViewModel()
  {
    User = "홍길동";
    Email = $"gildong@mail.example";
  }
}
