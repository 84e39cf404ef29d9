public class StepSoundCategory
{
}
