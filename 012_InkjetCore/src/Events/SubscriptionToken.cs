/*
 * Identifies a subscription by a new Guid created for each token. Equality and hashing both use
 * that Guid, so two tokens are equal only when they refer to the same Guid, and tokens can serve
 * as dictionary keys.
 */
using System;

namespace Inkjet.Core.Events
{
    public class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _token;

        public SubscriptionToken()
        {
            _token = Guid.NewGuid();
        }

        public bool Equals(SubscriptionToken other)
        {
            if (other == null)
            {
                return false;
            }

            return object.Equals(_token, other._token);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(obj as SubscriptionToken);
        }

        public override int GetHashCode()
        {
            return _token.GetHashCode();
        }
    }
}
