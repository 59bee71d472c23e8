// The game's files write Constants.Get.X from outside the framework's SeltaVel.Core namespace; this alias joins them to it.
global using Constants = SeltaVel.Core.Constants;
