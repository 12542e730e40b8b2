namespace QUAVOVIK.Barracuda.Domain.Command.Loop;

public enum LoopTargetType
{
    Unknown = 0,

    Pedestrian = 1,

    Car = 2,

    Bike = 3,

    Truck = 4,

    Moto = 5,
}
