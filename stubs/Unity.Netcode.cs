// Stand-in for Unity Netcode for GameObjects, in one process and plainly: a host (server and its own client) and
// clients of it, spawning, and NetworkVariables that carry a value set on the server to the clients' copies.
// A [ClientRpc] method's body runs where it is called, so the host runs its own as its own client: carrying one to
// a remote client is the work of Netcode's IL post-processing, which is not rebuilt here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Unity.Netcode
{
        public class NetworkManager
        {
                internal readonly List<NetworkManager> Clients = new();
                internal readonly Dictionary<ulong, NetworkObject> SpawnedObjects = new();
                internal NetworkManager Host;

                public bool IsServer { get; private set; }

                public bool IsListening { get; private set; }

                public bool StartHost()
                {
                        IsServer = true;
                        return IsListening = true;
                }

                public bool StartClient(NetworkManager host)
                {
                        host.Clients.Add(this);
                        Host = host;
                        return IsListening = true;
                }
        }

        public class NetworkObject : MonoBehaviour
        {
                internal NetworkManager NetworkManager;
                internal ulong NetworkObjectId;

                // On a server, the object of this id; on a client, its copy of the server's object of this id
                public void Spawn(NetworkManager networkManager, ulong networkObjectId)
                {
                        NetworkManager = networkManager;
                        NetworkObjectId = networkObjectId;
                        networkManager.SpawnedObjects[networkObjectId] = this;
                        foreach (var behaviour in GetComponentsInChildren<NetworkBehaviour>()) behaviour.Spawn();
                }

                /// <summary>
                /// Netcode lets only the server despawn an object; here a client's copy despawns
                /// too.
                /// </summary>
                public void Despawn()
                {
                        foreach (var behaviour in GetComponentsInChildren<NetworkBehaviour>()) behaviour.OnNetworkDespawn();
                        NetworkManager.SpawnedObjects.Remove(NetworkObjectId);
                        NetworkManager = null;
                }
        }

        public abstract class NetworkBehaviour : MonoBehaviour
        {
                public NetworkObject NetworkObject => GetComponent<NetworkObject>();

                public NetworkManager NetworkManager => NetworkObject?.NetworkManager;

                public bool IsServer => NetworkManager?.IsServer == true;

                public virtual void OnNetworkSpawn()
                {
                }

                public virtual void OnNetworkDespawn()
                {
                }

                // A client's copy starts with the values that the server's object holds
                internal void Spawn()
                {
                        var server = NetworkManager.Host == null ? null : On(NetworkManager.Host);
                        foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                                if (field.GetValue(this) is NetworkVariableBase variable)
                                {
                                        variable.Behaviour = this;
                                        variable.Field = field;
                                        if (server != null) variable.Take((NetworkVariableBase)field.GetValue(server));
                                }
                        OnNetworkSpawn();
                }

                // This behaviour on a manager's object of its id, if it has one
                private NetworkBehaviour On(NetworkManager manager) => manager.SpawnedObjects
                        .GetValueOrDefault(NetworkObject.NetworkObjectId)?.GetComponentsInChildren<NetworkBehaviour>()
                        .First(b => b.GetType() == GetType());

                // This behaviour on the clients' copies of its object
                internal IEnumerable<NetworkBehaviour> Copies() => NetworkManager.Clients.Select(On).Where(x => x != null);
        }

        public abstract class NetworkVariableBase
        {
                internal NetworkBehaviour Behaviour;
                internal FieldInfo Field;

                internal abstract void Take(NetworkVariableBase server);
        }

        public class NetworkVariable<T> : NetworkVariableBase
        {
                public delegate void OnValueChangedDelegate(T previousValue, T newValue);

                public OnValueChangedDelegate OnValueChanged;

                private T _value;

                public NetworkVariable(T value = default)
                {
                        _value = value;
                }

                // Set on the server, a value reaches the same variable on the clients' copies of the object
                public T Value
                {
                        get => _value;
                        // A client may set Value here and change its own copy. Netcode refuses a
                        // client's write to a variable that only the server may write, which is
                        // the default.
                        set
                        {
                                Receive(value);
                                if (Behaviour?.IsServer != true) return;
                                foreach (var copy in Behaviour.Copies()) ((NetworkVariable<T>)Field.GetValue(copy)).Receive(value);
                        }
                }

                internal override void Take(NetworkVariableBase server) => _value = ((NetworkVariable<T>)server)._value;

                private void Receive(T value)
                {
                        if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                        var previous = _value;
                        _value = value;
                        OnValueChanged?.Invoke(previous, value);
                }
        }

        [AttributeUsage(AttributeTargets.Method)]
        public class ClientRpcAttribute : Attribute;
}
