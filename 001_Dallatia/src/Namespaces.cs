// Namespaces the scripts import but take nothing from.
namespace TmpReward_Client.GameConstants { }
namespace TmpReward_Client.ServerMessages { }
namespace CraftingSystem_Client.GameConstants { }
namespace CraftingSystem_Client.ServerMessages { }
namespace ChestAndItemRewardsClient.GameConstants { }
namespace ChestAndItemRewardsClient.ServerMessages { }
namespace D2D_BetaProfile3.Helpers.Json { }
namespace BetaProfile.Utilis { }
namespace BetaProfile.FileHandling { }
namespace HttpApi { }
namespace Game { }
namespace DMReality { }
namespace Mad.Photon.Assets { }
