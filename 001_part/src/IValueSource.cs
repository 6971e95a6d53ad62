public interface IValueSource
{
}
