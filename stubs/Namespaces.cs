// Stand-ins for the tween and remote-config libraries: src only names their namespaces.
namespace DG.Tweening { }
namespace Firebase.RemoteConfig { }
