/*
 * Controller template for flight pedals, exposing left pedal, right pedal and slide axes.
 */
using UnityEngine;

namespace Rewired
{
    public interface IFlightPedalsTemplate : IControllerTemplate
    {
        IControllerTemplateAxis leftPedal { get; }
        IControllerTemplateAxis rightPedal { get; }
        IControllerTemplateAxis slide { get; }
    }
}
