/*
 * Lets an object expose its properties as a list and receive float updates for each.
 */
using System.Collections.Generic;
namespace Fabric {
    public interface IRTPPropertyListener {
        List<RTPProperty> CollectProperties();
        void UpdateProperty(RTPProperty property, float value);
    }
}
