/*
 * Offers the teach-in behaviour shared in TeachInProcessorBase under the door teach-in interface,
 * and adds no members of its own.
 */
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

namespace QUAVOVIK.Teldabex.Logic.TeachIn;

public class DoorTeachInProcessor(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : TeachInProcessorBase(commandFetcher, commandWriter), IDoorTeachInProcessor
{
}
