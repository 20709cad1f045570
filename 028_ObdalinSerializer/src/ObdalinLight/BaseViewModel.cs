/*
 * Base for view models: gives each one a settable Guid identifier.
 */
using System;

namespace Obdalin.Serializer.ObdalinLight
{
    public class BaseViewModel
    {
        public virtual Guid Id { get; set; }
    }
}
