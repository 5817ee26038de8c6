using System.Configuration;
using System.Windows.Media.Imaging;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Configuration;

/// <summary>
/// 设置页面视图模型
/// </summary>
public partial class SettingsPageViewModel : ReactiveObject
{
    /// <summary>
    /// 用于当前页面标题的明确指定。
    /// </summary>
    [Reactive]
    public partial string Title { get; set; }

    /// <summary>
    /// 全部设置项
    /// </summary>
    public List<SettingItem> Items { get; set; }

    /// <summary>
    /// 关联的设置集合
    /// </summary>
    public ApplicationSettingsBase Settings { get; set; }

    /// <summary>
    /// 页面顶部图片。
    /// 通常仅在构造后更改。
    /// </summary>
    public BitmapImage? RefImage { get; private set; }

    /// <summary>
    /// 指定的图片宽度。
    /// </summary>
    public double? ImageWidth { get; set; }

    /// <summary>
    /// 指定的图片高度。
    /// </summary>
    public double? ImageHeight { get; set; }

    /// <summary>
    /// 初始化一个新的 <see cref="SettingsPageViewModel"/> 类的新实例。
    /// </summary>
    /// <param name="settings">关联的一组设置</param>
    /// <param name="title">标题。</param>
    /// <param name="items">全部设置项</param>
    public SettingsPageViewModel(ApplicationSettingsBase settings, string title, params SettingItem[] items)
    {
        Settings = settings;
        Title = title;
        Items = items.ToList();
    }

    /// <summary>
    /// 设置页面头部图片。
    /// </summary>
    /// <param name="image">图片。</param>
    /// <param name="width">图片宽度。</param>
    /// <param name="height">图片高度。</param>
    public void SetImage(BitmapImage image, double? width, double? height)
    {
        RefImage = image;
        ImageWidth = width;
        ImageHeight = height;
    }

    /// <summary>
    /// 从设置初始化项目。
    /// </summary>
    public virtual void Initialize()
    {
        foreach (SettingItem item in Items)
        {
            item.Initialize(Settings);
        }
    }

    /// <summary>
    /// 恢复默认。
    /// </summary>
    public virtual void Default()
    {
        foreach (SettingItem item in Items)
        {
            item.Default(Settings);
        }
    }

    /// <summary>
    /// 应用设置。
    /// </summary>
    public virtual void Apply()
    {
        foreach (SettingItem item in Items)
        {
            item.Apply(Settings);
        }
    }
}
