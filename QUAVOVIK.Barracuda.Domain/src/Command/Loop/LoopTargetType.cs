/*
 * Target kinds 1 to 5, then All, the loop selectors, And and Wired at 6 to 10. Names between them
 * reuse values 1 to 5, so a switch can't have separate cases for them.
 */
namespace QUAVOVIK.Barracuda.Domain.Command.Loop;

public enum LoopTargetType
{
    Unknown = 0,

    Pedestrian = 1,

    Car = 2,

    Bike = 3,

    Truck = 4,

    Moto = 5,

    TwoWheeler = Bike,

    Target1 = Pedestrian,

    Target2 = Car,

    Target3 = Bike,

    Target4 = Truck,

    Target5 = Moto,

    HbusReq1 = Pedestrian,

    HbusReq2 = Car,

    J1939 = Bike,

    NmeaReq = Truck,

    NmeaReq2 = Moto,

    All = 6,

    LoopLeft = 7,

    LoopRight = 8,

    And = 9,

    Wired = 10,
}
