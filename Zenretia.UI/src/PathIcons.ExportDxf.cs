global using System;
global using System.Collections;
global using System.Collections.Concurrent;
global using System.Collections.Generic;
global using System.Collections.ObjectModel;
global using System.Collections.Specialized;
global using System.Configuration;
global using System.ComponentModel;
global using System.Diagnostics;
global using System.IO;
global using System.Linq;
global using System.Linq.Expressions;
global using System.Reflection;
global using System.Reactive;
global using System.Reactive.Subjects;
global using System.Resources;
global using System.Runtime.CompilerServices;
global using System.Runtime.InteropServices;
global using System.Text;
global using System.Text.Json;
global using System.Text.RegularExpressions;
global using System.Threading;
global using System.Windows.Controls;
global using System.Windows.Input;
global using System.Windows.Media;
global using System.Windows.Media.Imaging;
global using System.Windows.Resources;
global using ActiproSoftware.Windows;
global using ActiproSoftware.Windows.Themes;
global using ActiproSoftware.Products;
global using ActiproSoftware.Windows.Controls;
global using ReactiveUI;

using System.Windows;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource ExportDXFImage
    {
        get
        {
            return CadImageCache022 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 61307), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        }
    }
}
