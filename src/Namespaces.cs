// Namespaces that first-commit files import and take nothing from.
namespace Nightingale.Extensions { }
namespace Gameplay.MachineData { }
namespace MIVEFEN.UI { }
namespace MIVEFEN.Analytics { }
namespace Com.Syvorio.Dto { }
