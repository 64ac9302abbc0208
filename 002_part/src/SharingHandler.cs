/*
 * A sharing service that takes a title and a message, exposed by a scene component through
 * Handler.
 */
using UnityEngine;

namespace BundleFramework.Sharing
{
    public interface ISharingHandler
    {
        void Share(string title, string message);
    }

    public abstract class SharingMB : MonoBehaviour
    {
        public abstract ISharingHandler Handler { get; }
    }
}
