using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest;

// Proxies (issue 7): each class stands for one call on its arguments. Internal static classes, sorted by name.
