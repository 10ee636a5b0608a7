namespace DbProviderLib
{
    //Provider의 기본 클래스
    public class DbProviderBase
    {
    }
}
