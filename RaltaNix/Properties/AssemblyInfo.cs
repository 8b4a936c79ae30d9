using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

//在組件的一般資訊中的屬性集是由下列
//屬性集控制。若要變更組件的相關資訊
//請修改這些屬性值。
[assembly: AssemblyTitle("RaltaNix")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("DuraDatalMagr")]
[assembly: AssemblyCopyright("Copyright © SOLVIMEX 2013. All rights reserved.")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: ThemeInfo
(
    //主題特定的資源字典所在的位置
    //(用於在頁面/主訊息來源/資源中
    //找不到資源的情況)
    ResourceDictionaryLocation.None,
    //一般性資源字典所在的位置
    //(用於在頁面/主訊息來源/資源中
    //找不到資源的情況)
    ResourceDictionaryLocation.SourceAssembly
)]

//將 ComVisible 設定為 false 會使得任何型別
//從組件中，對 COM 元件而言，都會為不可見。
//若要存取 COM 元件中的型別，請在該型別上
//將 ComVisible 屬性設定為 true。
[assembly: ComVisible(false)]

[assembly: System.Reflection.AssemblyVersion("1.1.0.1")]
[assembly: System.Reflection.AssemblyFileVersion("1.1.0.1")]
