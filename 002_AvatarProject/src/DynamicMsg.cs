/*
 * Plain data holders: a DynamicMsg carries a code, a message, a more flag and an array of Data
 * entries, each able to hold a Comment.
 */
using UnityEngine;

public class DynamicMsg
{
    public int code;
    public Data[] data;
    public string message;
    public bool more;
}
public class Data
{
    public Comment comment;
    public int id;
    public string message;
    public Moment moment;
    public Sender sender;
    public int status;
    public long timestamp;
    public int type;
}
public class Comment
{
    public int commentId;
    public string image;
    public string text;
    public string video;
}
