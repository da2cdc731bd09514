/*
 * Plain three-float vector; its x, y and z fields are serialized by protobuf-net as field numbers
 * 1, 2 and 3.
 */
using ProtoBuf;

[ProtoContract]
public class CustomVector3 
{
    [ProtoMember(1)]
    public float x;
    [ProtoMember(2)]
    public float y;
    [ProtoMember(3)]
    public float z;

    public CustomVector3(float px, float py, float pz)
    {
        x = px;
        y = py;
        z = pz;
    }
    public CustomVector3() {}
}
