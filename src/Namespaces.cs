namespace UI
{
}

namespace STA.Dialogue
{
}

namespace STA.Timer
{
}

namespace STA.Cinematic
{
}

namespace SaturdayTrainingAcademie
{
}

namespace Shared.Store
{
}

namespace Shared.Utilities
{
}
