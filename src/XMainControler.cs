using Communication;

// XMain's MainControler: ServiceConqueror reports the link to it (joined the main service, link ended).
public class XMainControler : MainControler
{
    private XMain m_Main;

    public XMainControler(XMain main)
    {
        m_Main = main;
    }

    public override void connectionAck()
    {
        // Without an XMain the acks are dropped.
        if (m_Main != null)
        {
            m_Main.onConnectionAck();
        }
    }

    public override void terminatedAck()
    {
        if (m_Main != null)
        {
            m_Main.onTerminatedAck();
        }
    }
}
