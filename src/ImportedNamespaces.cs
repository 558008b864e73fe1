// Namespaces that files import without using anything from them; they stand here empty so that the
// imports resolve.
namespace PBDataPackage { }
namespace welbefen { }
namespace GameCasino { }
namespace Game { }
namespace GameUserControl { }
namespace GameDefine { }
namespace HT.Framework { }
namespace soldenex.csharp { }
namespace garmemexKit { }
namespace Webb { }
namespace LanlaLix { }
namespace com.game.module.Manager { }
namespace com.game.module.core { }
namespace com.game.Public.Message { }
namespace com.zalvivik.UIFramework { }
namespace Common.Ini { }
namespace Common.Log { }
namespace Common.Utility { }
namespace SmartLocalization { }
namespace DataManager { }
namespace Client.Loll.Business.Data.Server.Controller.Hero { }
namespace AppDto { }
